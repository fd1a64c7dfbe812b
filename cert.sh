# Sourced by the README commands: makes the localhost TLS certificate of the game server stand-in when it is missing
# (in .cert/, git-ignored) and points SSL_CERT_FILE at it, so that every client validates it normally.
CERT_DIR="$(cd "$(dirname "${BASH_SOURCE[0]}")" && pwd)/.cert"
if [ ! -f "$CERT_DIR/localhost.pem" ]; then
    mkdir -p "$CERT_DIR"
    openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -subj "/CN=localhost" \
        -addext "subjectAltName=DNS:localhost,IP:127.0.0.1" \
        -keyout "$CERT_DIR/localhost.key" -out "$CERT_DIR/localhost.pem" 2>/dev/null
fi
export SSL_CERT_FILE="$CERT_DIR/localhost.pem"
